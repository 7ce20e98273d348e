// Stand-in for Xamarin.Forms.Xaml's runtime loader (Extensions.LoadFromXaml): builds the element tree of an embedded .xaml onto its x:Class instance.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public static class Extensions
    {
        static readonly Dictionary<Assembly, Dictionary<string, XElement>> Xamls = new Dictionary<Assembly, Dictionary<string, XElement>>();

        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            Dictionary<string, XElement> byClass;
            lock (Xamls)
                if (!Xamls.TryGetValue(callingType.Assembly, out byClass))
                {
                    byClass = new Dictionary<string, XElement>();
                    foreach (var name in callingType.Assembly.GetManifestResourceNames().Where(n => n.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase)))
                        using (var stream = callingType.Assembly.GetManifestResourceStream(name))
                        {
                            var root = XDocument.Load(stream).Root;
                            var cls = (string)root.Attribute(XamlLoader.X + "Class");
                            if (cls != null)
                                byClass[cls] = root;
                        }
                    Xamls[callingType.Assembly] = byClass;
                }
            if (!byClass.TryGetValue(callingType.FullName, out var xaml))
                throw new InvalidOperationException("No embedded XAML with x:Class " + callingType.FullName);
            new XamlLoader(view, callingType.Assembly).Fill(view, xaml, new List<object>(), NameScopeExtensions.Scopes.GetValue(view, _ => new Dictionary<string, object>()));
            return view;
        }
    }

    sealed class XamlLoader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string FormsNs = "http://xamarin.com/schemas/2014/forms";
        const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        /// <summary>
        /// Only x:Double is mapped here, so other x: types the library supports, such as x:String
        /// or x:Int32, fail with KeyNotFoundException.
        /// </summary>
        static readonly Dictionary<string, Type> XTypes = new Dictionary<string, Type> { ["Double"] = typeof(double) };
        static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();

        readonly object root;
        readonly Assembly assembly;

        public XamlLoader(object root, Assembly assembly)
        {
            this.root = root;
            this.assembly = assembly;
        }

        object Create(XElement e, List<object> parents, Dictionary<string, object> scope)
        {
            if (e.Name.NamespaceName == FormsNs && e.Name.LocalName == "OnPlatform")
            {
                // Only the Android attribute is read and On children are ignored, while the
                // library picks the value for the platform the app runs on.
                return Convert(Value((string)e.Attribute("Android"), e, parents), ResolveTypeName((string)e.Attribute(X + "TypeArguments"), e), e);
            }
            var type = ResolveType(e.Name, e) ?? throw new InvalidOperationException("Unknown XAML type " + e.Name);
            if (type == typeof(DataTemplate) || type == typeof(ControlTemplate))
            {
                var content = e.Elements().Single(c => !c.Name.LocalName.Contains("."));
                var captured = parents.ToList();
                Func<object> load = () =>
                {
                    var templateScope = new Dictionary<string, object>();
                    var made = Create(content, captured.ToList(), templateScope);
                    NameScopeExtensions.Scopes.Add(made, templateScope);
                    return made;
                };
                return type == typeof(DataTemplate) ? new DataTemplate(load) : (object)new ControlTemplate(load);
            }
            if (!e.HasElements && !string.IsNullOrWhiteSpace(e.Value) && (type.IsValueType || type == typeof(string)))
                return Convert(e.Value.Trim(), type, e);
            var obj = type == typeof(Style) ? new Style(ResolveTypeName((string)e.Attribute("TargetType"), e)) : Activator.CreateInstance(type);
            Fill(obj, e, parents, scope);
            return obj;
        }

        internal void Fill(object obj, XElement e, List<object> parents, Dictionary<string, object> scope)
        {
            var name = (string)e.Attribute(X + "Name");
            if (name != null)
            {
                scope[name] = obj;
                if (obj is Element element)
                    element.StyleId = name;
            }
            foreach (var a in e.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.Namespace != X).OrderBy(a => a.Name.LocalName != "Property"))
                if (!(obj is Style && a.Name.LocalName == "TargetType"))
                    SetAttribute(obj, a, e, parents);
            parents.Add(obj);
            foreach (var child in e.Elements())
            {
                var dot = child.Name.LocalName.IndexOf('.');
                if (dot > 0)
                    foreach (var value in child.Elements().Select(c => Create(c, parents, scope)).ToList())
                        SetProperty(obj, child.Name.LocalName.Substring(dot + 1), value);
                else
                    AddContent(obj, Create(child, parents, scope), (string)child.Attribute(X + "Key"));
            }
            parents.RemoveAt(parents.Count - 1);
        }

        static void AddContent(object obj, object value, string key)
        {
            if (obj is ResourceDictionary dictionary)
            {
                if (key != null)
                    dictionary.Add(key, value);
                else
                    dictionary.Add((Style)value);
                return;
            }
            var content = obj.GetType().GetCustomAttribute<ContentPropertyAttribute>(true) ?? throw new InvalidOperationException(obj.GetType() + " has no content property");
            SetProperty(obj, content.Name, value);
        }

        static void SetProperty(object obj, string name, object value)
        {
            var property = FindProperty(obj.GetType(), name) ?? throw new InvalidOperationException(obj.GetType() + " has no property " + name);
            if (property.CanWrite && property.PropertyType.IsInstanceOfType(value))
                property.SetValue(obj, value);
            else
                Add(property.GetValue(obj), value);
        }

        static void Add(object collection, object item)
        {
            var add = new[] { collection.GetType() }.Concat(collection.GetType().GetInterfaces())
                .SelectMany(t => t.GetMethods())
                .First(m => m.Name == "Add" && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(item));
            add.Invoke(collection, new[] { item });
        }

        void SetAttribute(object obj, XAttribute a, XElement e, List<object> parents)
        {
            var name = a.Name.LocalName;
            var dot = name.IndexOf('.');
            if (dot > 0)
            {
                var owner = ResolveType((a.Name.Namespace == XNamespace.None ? e.GetDefaultNamespace() : a.Name.Namespace) + name.Substring(0, dot), e)
                    ?? throw new InvalidOperationException("Unknown XAML type " + name.Substring(0, dot));
                SetBindable((BindableObject)obj, FindBindable(owner, name.Substring(dot + 1)), Value(a.Value, e, parents), e);
                return;
            }
            var evt = obj.GetType().GetEvent(name);
            if (evt != null)
            {
                var handler = Hierarchy(root.GetType()).SelectMany(t => t.GetMethods(Members)).FirstOrDefault(m => m.Name == a.Value)
                    ?? throw new InvalidOperationException(root.GetType() + " has no handler " + a.Value);
                evt.AddEventHandler(obj, Delegate.CreateDelegate(evt.EventHandlerType, root, handler));
                return;
            }
            if (obj is Setter setter)
            {
                dot = a.Value.LastIndexOf('.');
                if (name == "Property")
                    setter.Property = FindBindable(dot > 0 ? ResolveTypeName(a.Value.Substring(0, dot), e) : parents.OfType<Style>().Last().TargetType, a.Value.Substring(dot + 1));
                else
                    setter.Value = Convert(Value(a.Value, e, parents), setter.Property.ReturnType, e);
                return;
            }
            var value = Value(a.Value, e, parents);
            var property = FindProperty(obj.GetType(), name);
            if (!(value is BindingBase) && property != null && property.CanWrite)
                property.SetValue(obj, Convert(value, property.PropertyType, e));
            else
                SetBindable((BindableObject)obj, FindBindable(obj.GetType(), name), value, e);
        }

        void SetBindable(BindableObject obj, BindableProperty property, object value, XElement e)
        {
            if (value is BindingBase binding)
                obj.SetBinding(property, binding);
            else
                obj.SetValue(property, Convert(value, property.ReturnType, e));
        }

        static BindableProperty FindBindable(Type type, string name)
        {
            return type.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null) as BindableProperty
                ?? throw new InvalidOperationException(type + " has no bindable property " + name);
        }

        static PropertyInfo FindProperty(Type type, string name)
        {
            return Hierarchy(type).Select(t => t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)).FirstOrDefault(p => p != null);
        }

        static IEnumerable<Type> Hierarchy(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
                yield return t;
        }

        object Value(string text, XElement e, List<object> parents)
        {
            return text.TrimStart().StartsWith("{") ? Markup(text.Trim(), e, parents) : text;
        }

        object Markup(string text, XElement e, List<object> parents)
        {
            var inner = text.Substring(1, text.Length - 2).Trim();
            var cut = inner.IndexOfAny(new[] { ' ', ',' });
            var name = cut < 0 ? inner : inner.Substring(0, cut);
            var rest = cut < 0 ? "" : inner.Substring(cut);
            var args = new List<KeyValuePair<string, object>>();
            for (int i = 0, start = 0, depth = 0; i <= rest.Length; i++)
            {
                if (i == rest.Length || rest[i] == ',' && depth == 0)
                {
                    var part = rest.Substring(start, i - start).Trim();
                    start = i + 1;
                    if (part.Length == 0)
                        continue;
                    int eq = part.IndexOf('='), brace = part.IndexOf('{');
                    var key = eq > 0 && (brace < 0 || eq < brace) ? part.Substring(0, eq).Trim() : null;
                    var raw = key == null ? part : part.Substring(eq + 1).Trim();
                    args.Add(new KeyValuePair<string, object>(key, raw.StartsWith("{") ? Markup(raw, e, parents) : raw));
                }
                else if (rest[i] == '{')
                    depth++;
                else if (rest[i] == '}')
                    depth--;
            }
            if (name == "StaticResource")
                return FindResource((string)args.Single().Value, parents);
            var type = name == "Binding" ? typeof(Binding) : name == "TemplateBinding" ? typeof(TemplateBinding)
                : ResolveTypeName(name + "Extension", e, false) ?? ResolveTypeName(name, e);
            var extension = Activator.CreateInstance(type);
            foreach (var arg in args)
            {
                var property = FindProperty(type, arg.Key ?? type.GetCustomAttribute<ContentPropertyAttribute>(true)?.Name ?? "Path");
                property.SetValue(extension, Convert(arg.Value, property.PropertyType, e));
            }
            // Extensions get a null service provider here, while the library passes one to
            // ProvideValue.
            return extension is IMarkupExtension markup ? markup.ProvideValue(null) : extension;
        }

        static object FindResource(string key, List<object> parents)
        {
            for (var i = parents.Count - 1; i >= 0; i--)
            {
                var resources = parents[i] as ResourceDictionary ?? (parents[i] as Element)?.ResourcesOrNull;
                if (resources != null && resources.TryGetValue(key, out var found))
                    return found;
            }
            if (Application.Current?.ResourcesOrNull?.TryGetValue(key, out var value) == true)
                return value;
            // The library reports a missing static resource with a XamlParseException rather than
            // an InvalidOperationException.
            throw new InvalidOperationException("StaticResource not found for key " + key);
        }

        Type ResolveTypeName(string name, XElement e, bool required = true)
        {
            var colon = name.IndexOf(':');
            var ns = colon < 0 ? e.GetDefaultNamespace() : e.GetNamespaceOfPrefix(name.Substring(0, colon));
            var type = ResolveType(ns + name.Substring(colon + 1), e);
            return type ?? (required ? throw new InvalidOperationException("Unknown XAML type " + name) : (Type)null);
        }

        Type ResolveType(XName name, XElement e)
        {
            if (name.Namespace == X)
                return XTypes[name.LocalName];
            lock (Types)
            {
                if (Types.TryGetValue(name.ToString(), out var known))
                    return known;
                var ns = name.NamespaceName;
                string[] fullNames;
                if (ns == FormsNs)
                    fullNames = new[] { "Xamarin.Forms." + name.LocalName, "Xamarin.Forms.Xaml." + name.LocalName };
                else if (ns.StartsWith("clr-namespace:"))
                    fullNames = new[] { ns.Substring(14).Split(';')[0] + "." + name.LocalName };
                else
                    throw new InvalidOperationException("Unknown xmlns " + ns);
                var assemblies = new[] { assembly, typeof(Element).Assembly }.Concat(assembly.GetReferencedAssemblies().Select(Assembly.Load)).Concat(AppDomain.CurrentDomain.GetAssemblies()).Distinct();
                return Types[name.ToString()] = assemblies.SelectMany(asm => fullNames.Select(asm.GetType)).FirstOrDefault(t => t != null);
            }
        }

        /// <summary>
        /// Conversion is hard-coded for a few types here, while the library uses each target type's
        /// TypeConverter.
        /// </summary>
        object Convert(object value, Type type, XElement e)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            if (!(value is string text))
                return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(Type))
                return ResolveTypeName(text, e);
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            if (typeof(IConvertible).IsAssignableFrom(type))
                return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            var numbers = text.Split(',').Select(n => double.TryParse(n, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : double.NaN).ToArray();
            if (type == typeof(Thickness))
                return numbers.Length == 1 ? new Thickness(numbers[0]) : numbers.Length == 2 ? new Thickness(numbers[0], numbers[1]) : new Thickness(numbers[0], numbers[1], numbers[2], numbers[3]);
            if (type == typeof(Rectangle))
                return new Rectangle(numbers[0], numbers[1], numbers[2], numbers[3]);
            if (type == typeof(GridLength) && text.EndsWith("*"))
                return new GridLength(text == "*" ? 1 : double.Parse(text.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star);
            if (type == typeof(GridLength) && !double.IsNaN(numbers[0]))
                return new GridLength(numbers[0], GridUnitType.Absolute);
            if (type == typeof(Color) && text.StartsWith("#"))
                return Color.FromHex(text);
            var named = (object)type.GetField(text, BindingFlags.Public | BindingFlags.Static) ?? type.GetProperty(text, BindingFlags.Public | BindingFlags.Static);
            if (named is FieldInfo field && type.IsAssignableFrom(field.FieldType))
                return field.GetValue(null);
            if (named is PropertyInfo property && type.IsAssignableFrom(property.PropertyType))
                return property.GetValue(null);
            var implicitOperator = type.GetMethod("op_Implicit", new[] { typeof(string) });
            if (implicitOperator != null)
                return implicitOperator.Invoke(null, new object[] { text });
            throw new InvalidOperationException("Cannot convert \"" + text + "\" to " + type);
        }
    }
}
