// Stand-in for .NET MAUI's run-time XAML loader (Microsoft.Maui.Controls.Xaml): LoadFromXaml inflates the
// embedded XAML of a class onto its instance — elements, content properties, property elements, attached
// properties, type conversion, markup extensions, x:Name, events by handler name, resources. Written for this project.
using System.Collections.Immutable;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls
{
    /// <summary>Names the property that an element's XAML content goes to.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}

namespace Microsoft.Maui.Controls.Xaml
{
    public static class Extensions
    {
        /// <summary>Inflates the embedded XAML whose x:Class is <paramref name="callingType"/> onto <paramref name="view"/>.</summary>
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            var (resource, text) = XamlLoader.FindXaml(callingType);
            XamlLoader.Load(view, text, callingType.Assembly, resource);
            return view;
        }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message, Exception inner = null) : base(message, inner) { }
    }

    static class XamlLoader
    {
        const string MauiNs = "http://schemas.microsoft.com/dotnet/2021/maui";
        const string XNs = "http://schemas.microsoft.com/winfx/2009/xaml";

        static readonly Dictionary<Assembly, Dictionary<string, string>> classIndex = new();
        static readonly Dictionary<string, Type> typeCache = new();

        /// <summary>The embedded .xaml resource of the type's assembly whose root x:Class is the type's full name.</summary>
        public static (string resource, string text) FindXaml(Type type)
        {
            var asm = type.Assembly;
            Dictionary<string, string> index;
            lock (classIndex)
            {
                // The XAML is found by scanning each embedded .xaml resource for a matching
                // x:Class, cached per assembly; MAUI's own loader finds it through the
                // XamlResourceId attributes its build adds.
                if (!classIndex.TryGetValue(asm, out index))
                {
                    index = new Dictionary<string, string>();
                    foreach (var name in asm.GetManifestResourceNames().Where(n => n.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase)))
                    {
                        try
                        {
                            var cls = XDocument.Parse(ReadResource(asm, name)).Root?.Attribute(XName.Get("Class", XNs))?.Value;
                            if (cls != null) index[cls] = name;
                        }
                        catch (System.Xml.XmlException) { }
                    }
                    classIndex[asm] = index;
                }
            }
            if (!index.TryGetValue(type.FullName, out var resource))
                throw new XamlParseException($"No embedded XAML resource has x:Class=\"{type.FullName}\".");
            return (resource, ReadResource(asm, resource));
        }

        static string ReadResource(Assembly asm, string name)
        {
            using var stream = asm.GetManifestResourceStream(name);
            if (stream == null) return null;
            using var reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }

        public static void Load(object root, string xaml, Assembly assembly, string resourceName)
        {
            var doc = XDocument.Parse(xaml);
            var scope = new NameScope();
            if (root is BindableObject b && NameScope.GetNameScope(b) == null) NameScope.SetNameScope(b, scope);
            var ctx = new Context(assembly, resourceName, root, (root is BindableObject bo ? NameScope.GetNameScope(bo) : null) ?? scope, ImmutableStack<ResourceDictionary>.Empty);
            try { ctx.Fill(root, doc.Root); }
            catch (XamlParseException) { throw; }
            catch (Exception e) { throw new XamlParseException($"{resourceName}: {e.Message}", e); }
        }

        sealed class Context
        {
            readonly Assembly assembly;
            readonly string resourceName;
            readonly object root;
            readonly INameScope names;
            ImmutableStack<ResourceDictionary> resources; // the resource dictionaries in scope, innermost first
            Type setterTarget;

            public Context(Assembly assembly, string resourceName, object root, INameScope names, ImmutableStack<ResourceDictionary> resources)
            {
                this.assembly = assembly; this.resourceName = resourceName; this.root = root; this.names = names; this.resources = resources;
            }

            // ---------- elements ----------

            /// <summary>Makes the object an element describes.</summary>
            object Create(XElement el)
            {
                var type = ResolveType(el.Name.NamespaceName, el.Name.LocalName, el);
                if (type == typeof(DataTemplate)) return MakeTemplate(el);
                if (IsValueType(type))
                {
                    var text = string.Concat(el.Nodes().OfType<XText>().Select(t => t.Value)).Trim();
                    var v = ValueConverter.FromString(text, type, null);
                    Register(el, v);
                    return v;
                }
                object obj;
                var targetType = el.Attribute("TargetType");
                if (type == typeof(Style) && targetType != null) obj = new Style(ResolveTypeName(targetType.Value, el));
                else obj = Activator.CreateInstance(type);
                Fill(obj, el);
                return obj;
            }

            static bool IsValueType(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(Color) || t.IsValueType;

            /// <summary>A DataTemplate element: its content is made anew, with its own name scope, each CreateContent().</summary>
            DataTemplate MakeTemplate(XElement el)
            {
                var content = el.Elements().FirstOrDefault();
                var captured = resources;
                var template = new DataTemplate();
                if (content != null)
                    template.LoadTemplate = () =>
                    {
                        var scope = new NameScope();
                        var inner = new Context(assembly, resourceName, root, scope, captured);
                        var obj = inner.Create(content);
                        if (obj is BindableObject b) NameScope.SetNameScope(b, scope);
                        return obj;
                    };
                return template;
            }

            void Register(XElement el, object obj)
            {
                var name = el.Attribute(XName.Get("Name", XNs))?.Value;
                if (name == null) return;
                if (names.FindByName(name) == null) names.RegisterName(name, obj);
                if (obj is Element e && e.StyleId == null) e.StyleId = name;
            }

            /// <summary>Applies an element's attributes and children to an object.</summary>
            public void Fill(object obj, XElement el)
            {
                Register(el, obj);
                var type = obj.GetType();
                var saved = resources; var savedTarget = setterTarget;
                if (obj is Style style) setterTarget = style.TargetType;

                // Resources first, so the element's own attributes can use them.
                foreach (var pe in el.Elements().Where(c => IsPropertyElement(c) && c.Name.LocalName.EndsWith(".Resources")))
                    SetPropertyElement(obj, pe);
                var own = OwnResources(obj);
                if (own != null) resources = resources.Push(own);
                if (obj is ResourceDictionary rd) resources = resources.Push(rd);

                foreach (var a in el.Attributes())
                {
                    if (a.IsNamespaceDeclaration) continue;
                    var ns = a.Name.NamespaceName;
                    if (ns == XNs) continue;
                    var name = a.Name.LocalName;
                    if (obj is Style && name == "TargetType") continue;
                    if (obj is ResourceDictionary d && name == "Source") { LoadSource(d, a.Value); continue; }
                    if (obj is Setter setter && name == "Property") { setter.Property = ResolveProperty(a.Value, el); continue; }
                    if (obj is Setter setter2 && name == "Value")
                    {
                        setter2.Value = IsMarkup(a.Value) ? Markup(a.Value, el) : setter2.Property != null ? ValueConverter.FromString(a.Value, setter2.Property.ReturnType, null) : a.Value;
                        continue;
                    }
                    if (name.Contains('.'))
                    {
                        int dot = name.IndexOf('.');
                        var owner = ResolveType(el.Name.NamespaceName, name.Substring(0, dot), el);
                        SetAttached(obj, owner, name.Substring(dot + 1), Value(a.Value, el), el);
                        continue;
                    }
                    var ev = type.GetEvent(name);
                    if (ev != null) { HookEvent(obj, ev, a.Value); continue; }
                    SetProperty(obj, name, Value(a.Value, el), el);
                }

                var contentChildren = new List<object>();
                foreach (var c in el.Elements())
                {
                    if (IsPropertyElement(c))
                    {
                        if (!c.Name.LocalName.EndsWith(".Resources")) SetPropertyElement(obj, c);
                        continue;
                    }
                    if (obj is Setter s && s.Property == null) continue;
                    contentChildren.Add(Create(c));
                    Key(c, contentChildren);
                    // A dictionary takes each entry at once, so that later entries can use earlier ones.
                    if (obj is ResourceDictionary) { AddToCollection(obj, contentChildren[0], c); contentChildren.Clear(); }
                }
                if (contentChildren.Count > 0) AddContent(obj, contentChildren, el);

                if (obj is Style st) setterTarget = savedTarget;
                resources = saved;
            }

            // x:Key is kept beside the value until it goes into a dictionary.
            readonly Dictionary<object, string> keys = new(ReferenceEqualityComparer.Instance);

            void Key(XElement c, List<object> values)
            {
                var key = c.Attribute(XName.Get("Key", XNs))?.Value;
                if (key != null && values[^1] != null) keys[values[^1]] = key;
            }

            static bool IsPropertyElement(XElement c) => c.Name.LocalName.Contains('.');

            static ResourceDictionary OwnResources(object obj) => (obj as Element)?.LocalResources;

            /// <summary>Content children: the content property (a single value, or items added to a collection), or the object's own collection.</summary>
            void AddContent(object obj, List<object> children, XElement el)
            {
                if (obj is ResourceDictionary || (obj is IList && ContentProperty(obj.GetType()) == null))
                {
                    foreach (var c in children) AddToCollection(obj, c, el);
                    return;
                }
                var cp = ContentProperty(obj.GetType()) ?? throw new XamlParseException($"{resourceName}: {obj.GetType().Name} takes no content.");
                AssignOrAdd(obj, cp, children, el);
            }

            void AssignOrAdd(object obj, string propertyName, List<object> children, XElement el)
            {
                var pi = FindProperty(obj.GetType(), propertyName);
                var current = pi?.GetValue(obj);
                bool single = children.Count == 1 && pi != null && (pi.PropertyType.IsInstanceOfType(children[0]) || ValueConverter.CanConvert(children[0], pi.PropertyType));
                if (single && (pi.CanWrite && pi.SetMethod.IsPublic) && !(current is IList && !(children[0] is IList)) && !(current is ResourceDictionary && !(children[0] is ResourceDictionary)))
                {
                    SetProperty(obj, propertyName, children[0], el);
                    return;
                }
                if (current is ResourceDictionary rdCur && children.Count == 1 && children[0] is ResourceDictionary rdNew)
                {
                    foreach (var m in rdNew.MergedDictionaries) rdCur.MergedDictionaries.Add(m);
                    foreach (var kv in rdNew) rdCur[kv.Key] = kv.Value;
                    return;
                }
                if (current == null) throw new XamlParseException($"{resourceName}: cannot set {obj.GetType().Name}.{propertyName}.");
                foreach (var c in children) AddToCollection(current, c, el);
            }

            void AddToCollection(object collection, object value, XElement el)
            {
                if (collection is ResourceDictionary rd)
                {
                    if (keys.TryGetValue(value, out var key)) rd[key] = value;
                    else if (value is Style s) rd.Add(s);
                    else if (value is ResourceDictionary merged) rd.MergedDictionaries.Add(merged);
                    else throw new XamlParseException($"{resourceName}: a resource needs an x:Key.");
                    return;
                }
                var add = collection.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .Where(m => m.Name == "Add" && m.GetParameters().Length == 1).ToList();
                var direct = add.FirstOrDefault(m => m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
                if (direct != null) { direct.Invoke(collection, new[] { value }); return; }
                foreach (var m in add)
                    if (ValueConverter.CanConvert(value, m.GetParameters()[0].ParameterType))
                    { m.Invoke(collection, new[] { ValueConverter.ConvertTo(value, m.GetParameters()[0].ParameterType) }); return; }
                if (collection is IList list) { list.Add(value); return; }
                throw new XamlParseException($"{resourceName}: cannot add {value?.GetType().Name} to {collection.GetType().Name}.");
            }

            static string ContentProperty(Type type) => type.GetCustomAttribute<ContentPropertyAttribute>(true)?.Name;

            /// <summary>&lt;Owner.Property&gt; … &lt;/Owner.Property&gt;: the object's own property.</summary>
            void SetPropertyElement(object obj, XElement pe)
            {
                var full = pe.Name.LocalName;
                int dot = full.IndexOf('.');
                var owner = ResolveType(pe.Name.NamespaceName, full.Substring(0, dot), pe);
                var prop = full.Substring(dot + 1);
                if (obj is ResourceDictionary rd && prop == "MergedDictionaries")
                {
                    // One by one, so that a merged dictionary can use those merged before it.
                    foreach (var c in pe.Elements()) rd.MergedDictionaries.Add((ResourceDictionary)Create(c));
                    return;
                }
                var children = new List<object>();
                foreach (var c in pe.Elements()) { children.Add(Create(c)); Key(c, children); }
                if (owner.IsInstanceOfType(obj) && FindProperty(obj.GetType(), prop) != null) { AssignOrAdd(obj, prop, children, pe); return; }
                throw new XamlParseException($"{resourceName}: cannot set {full}.");
            }

            // ---------- properties ----------

            static PropertyInfo FindProperty(Type type, string name)
            {
                for (var t = type; t != null; t = t.BaseType)
                {
                    var pi = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    if (pi != null && pi.GetIndexParameters().Length == 0) return pi;
                }
                return null;
            }

            static BindableProperty FindBindableProperty(Type type, string name)
            {
                for (var t = type; t != null; t = t.BaseType)
                {
                    var f = t.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                    if (f?.GetValue(null) is BindableProperty bp) return bp;
                }
                return null;
            }

            void SetProperty(object obj, string name, object value, XElement el)
            {
                var type = obj.GetType();
                var pi = FindProperty(type, name);
                if (value is BindingBase binding && !(pi != null && typeof(BindingBase).IsAssignableFrom(pi.PropertyType)))
                {
                    var bp = FindBindableProperty(type, name) ?? throw new XamlParseException($"{resourceName}: {type.Name}.{name} cannot be bound.");
                    ((BindableObject)obj).SetBinding(bp, binding);
                    return;
                }
                if (pi != null && pi.CanWrite)
                {
                    pi.SetValue(obj, ValueConverter.To(value, pi.PropertyType, pi));
                    return;
                }
                var bp2 = FindBindableProperty(type, name);
                if (bp2 != null && obj is BindableObject bo) { bo.SetValue(bp2, ValueConverter.To(value, bp2.ReturnType, null)); return; }
                throw new XamlParseException($"{resourceName}: {type.Name} has no property {name}.");
            }

            void SetAttached(object obj, Type owner, string prop, object value, XElement el)
            {
                var bp = FindBindableProperty(owner, prop);
                if (value is BindingBase binding && bp != null) { ((BindableObject)obj).SetBinding(bp, binding); return; }
                var setter = owner.GetMethods(BindingFlags.Public | BindingFlags.Static)
                    .FirstOrDefault(m => m.Name == "Set" + prop && m.GetParameters().Length == 2 && m.GetParameters()[0].ParameterType.IsInstanceOfType(obj));
                if (setter != null) { setter.Invoke(null, new[] { obj, ValueConverter.To(value, setter.GetParameters()[1].ParameterType, null) }); return; }
                if (bp != null && obj is BindableObject bo) { bo.SetValue(bp, ValueConverter.To(value, bp.ReturnType, null)); return; }
                if (owner.IsInstanceOfType(obj)) { SetProperty(obj, prop, value, el); return; }
                throw new XamlParseException($"{resourceName}: no attached property {owner.Name}.{prop}.");
            }

            void HookEvent(object obj, EventInfo ev, string handlerName)
            {
                MethodInfo method = null;
                for (var t = root.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == handlerName && m.GetParameters().Length == 2);
                if (method == null) throw new XamlParseException($"{resourceName}: no method {handlerName} on {root.GetType().Name} for {ev.Name}.");
                var handler = method.IsStatic ? Delegate.CreateDelegate(ev.EventHandlerType, method) : Delegate.CreateDelegate(ev.EventHandlerType, root, method);
                ev.AddEventHandler(obj, handler);
            }

            BindableProperty ResolveProperty(string name, XElement el)
            {
                int dot = name.IndexOf('.');
                if (dot > 0) return FindBindableProperty(ResolveType(el.Name.NamespaceName, name.Substring(0, dot), el), name.Substring(dot + 1));
                return setterTarget == null ? null : FindBindableProperty(setterTarget, name);
            }

            void LoadSource(ResourceDictionary target, string source)
            {
                var dir = Path.GetDirectoryName(resourceName.Replace('\\', '/'))?.Replace('\\', '/');
                var candidates = new List<string>();
                if (source.StartsWith("/")) candidates.Add(source.TrimStart('/'));
                else { if (!string.IsNullOrEmpty(dir)) candidates.Add(dir + "/" + source); candidates.Add(source); }
                foreach (var c in candidates)
                {
                    var text = ReadResource(assembly, c);
                    if (text == null) continue;
                    var inner = new Context(assembly, c, target, names, resources);
                    inner.Fill(target, XDocument.Parse(text).Root);
                    target.Source = new Uri(source, UriKind.RelativeOrAbsolute);
                    return;
                }
                throw new XamlParseException($"{resourceName}: no embedded resource {source}.");
            }

            // ---------- values and markup extensions ----------

            static bool IsMarkup(string s) => s.StartsWith("{") && !s.StartsWith("{}");

            object Value(string s, XElement el) => IsMarkup(s) ? Markup(s, el) : s.StartsWith("{}") ? s.Substring(2) : s;

            object Markup(string s, XElement el)
            {
                var (name, positional, named) = ParseMarkup(s);
                string Arg(string key) => named.TryGetValue(key, out var v) ? v : null;
                switch (name)
                {
                    case "Binding":
                        // Only Path and StringFormat are read here; other Binding arguments such
                        // as Mode, Converter, ConverterParameter or Source are dropped without
                        // error, while MAUI applies them.
                        var b = new Binding(Arg("Path") ?? positional.FirstOrDefault() ?? ".");
                        if (Arg("StringFormat") is string f) b.StringFormat = f;
                        return b;
                    case "StaticResource":
                        return Resource(Arg("Key") ?? positional.First());
                    case "x:Static":
                        var member = Arg("Member") ?? positional.First();
                        int dot = member.LastIndexOf('.');
                        var t = ResolveTypeName(member.Substring(0, dot), el);
                        var mn = member.Substring(dot + 1);
                        var p = t.GetProperty(mn, BindingFlags.Public | BindingFlags.Static);
                        if (p != null) return p.GetValue(null);
                        var fi = t.GetField(mn, BindingFlags.Public | BindingFlags.Static) ?? throw new XamlParseException($"{resourceName}: no static member {member}.");
                        return fi.GetValue(null);
                    case "DataTemplate":
                        return new DataTemplate(ResolveTypeName(Arg("TypeName") ?? positional.First(), el));
                    default:
                        // Any other extension, for example DynamicResource, x:Type, x:Null,
                        // OnPlatform or AppThemeBinding, throws in this stub; MAUI's loader
                        // supports them.
                        throw new XamlParseException($"{resourceName}: unknown markup extension {{{name}}}.");
                }
            }

            object Resource(string key)
            {
                foreach (var d in resources)
                    if (d.TryGetValue(key, out var v)) return v;
                if (root is Element e && e.TryFindResource(key, out var v2)) return v2;
                if (Application.Current?.Resources.TryGetValue(key, out var v3) == true) return v3;
                throw new XamlParseException($"{resourceName}: StaticResource not found for key {key}");
            }

            /// <summary>"{Name a, K=V, K2='x, y', K3={Nested …}}" → name, positional args, named args (values kept as text).</summary>
            static (string name, List<string> positional, Dictionary<string, string> named) ParseMarkup(string s)
            {
                s = s.Trim();
                var body = s.Substring(1, s.Length - 2).Trim();
                int sp = 0;
                while (sp < body.Length && !char.IsWhiteSpace(body[sp]) && body[sp] != ',') sp++;
                var name = body.Substring(0, sp);
                var rest = body.Substring(sp);
                var parts = new List<string>();
                var cur = new System.Text.StringBuilder();
                int depth = 0; char quote = '\0';
                foreach (var ch in rest)
                {
                    if (quote != '\0') { if (ch == quote) quote = '\0'; else cur.Append(ch); continue; }
                    if (ch == '\'' || ch == '"') { quote = ch; continue; }
                    if (ch == '{') depth++;
                    if (ch == '}') depth--;
                    if (ch == ',' && depth == 0) { parts.Add(cur.ToString()); cur.Clear(); continue; }
                    cur.Append(ch);
                }
                parts.Add(cur.ToString());
                var positional = new List<string>();
                var named = new Dictionary<string, string>();
                foreach (var raw in parts)
                {
                    var part = raw.Trim();
                    if (part.Length == 0) continue;
                    int eq = IndexOfTopLevel(part, '=');
                    if (eq > 0) named[part.Substring(0, eq).Trim()] = part.Substring(eq + 1).Trim();
                    else positional.Add(part);
                }
                return (name, positional, named);
            }

            static int IndexOfTopLevel(string s, char c)
            {
                int depth = 0;
                for (int i = 0; i < s.Length; i++)
                {
                    if (s[i] == '{') depth++;
                    else if (s[i] == '}') depth--;
                    else if (s[i] == c && depth == 0) return i;
                }
                return -1;
            }

            // ---------- types ----------

            Type ResolveTypeName(string name, XElement el)
            {
                int colon = name.IndexOf(':');
                string ns = colon < 0 ? el.GetDefaultNamespace().NamespaceName : el.GetNamespaceOfPrefix(name.Substring(0, colon))?.NamespaceName;
                return ResolveType(ns, colon < 0 ? name : name.Substring(colon + 1), el);
            }

            Type ResolveType(string xmlns, string name, XElement el)
            {
                var key = xmlns + "|" + name + "|" + assembly.FullName;
                lock (typeCache) if (typeCache.TryGetValue(key, out var cached)) return cached;
                Type found = null;
                // For the MAUI xmlns only Microsoft.Maui.Controls and Microsoft.Maui.Graphics are
                // searched, so types MAUI also maps there, such as those in
                // Microsoft.Maui.Controls.Shapes, are not found. A clr-namespace is always looked
                // up in the loading assembly, with any ;assembly= part ignored, whereas MAUI loads
                // the named assembly.
                if (xmlns == MauiNs)
                    found = typeof(Element).Assembly.GetType("Microsoft.Maui.Controls." + name)
                            ?? typeof(Color).Assembly.GetType("Microsoft.Maui.Graphics." + name);
                else if (xmlns.StartsWith("clr-namespace:"))   // the app's own types ({DataTemplate views:HomePage})
                    found = assembly.GetType(xmlns.Substring("clr-namespace:".Length).Split(';')[0] + "." + name);
                if (found == null) throw new XamlParseException($"{resourceName}: type {name} not found in xmlns {xmlns}.");
                lock (typeCache) typeCache[key] = found;
                return found;
            }
        }
    }

    /// <summary>Conversions from XAML text and between values (MAUI's type converters, for the types used here).</summary>
    static class ValueConverter
    {
        /// <summary>A value for a property of type <paramref name="type"/>: text is converted, others cast or converted.</summary>
        public static object To(object value, Type type, PropertyInfo property)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (value is string s) return FromString(s, type, property);
            return ConvertTo(value, type);
        }

        public static bool CanConvert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return true;
            if (value is string) return false;
            return FindImplicit(value.GetType(), type) != null;
        }

        static MethodInfo FindImplicit(Type from, Type to)
        {
            foreach (var t in new[] { to, from })
                for (var h = t; h != null; h = h.BaseType)
                {
                    var m = h.GetMethods(BindingFlags.Public | BindingFlags.Static)
                        .FirstOrDefault(m => (m.Name == "op_Implicit" || m.Name == "op_Explicit") && to.IsAssignableFrom(m.ReturnType)
                                             && m.GetParameters()[0].ParameterType.IsAssignableFrom(from));
                    if (m != null) return m;
                }
            return null;
        }

        /// <summary>Converts a non-text value (numbers, implicit operators such as Color → Brush).</summary>
        public static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (value is string s) return FromString(s, target, null);
            var op = FindImplicit(value.GetType(), target);
            if (op != null) return op.Invoke(null, new[] { value });
            if (target == typeof(string)) return System.Convert.ToString(value, CultureInfo.InvariantCulture);
            if (target.IsEnum) return Enum.ToObject(target, value);
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target)) return System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            throw new InvalidCastException($"Cannot convert {value.GetType().Name} to {type.Name}.");
        }

        public static object FromString(string s, Type type, PropertyInfo property)
        {
            var t = Nullable.GetUnderlyingType(type) ?? type;
            var inv = CultureInfo.InvariantCulture;
            s = s?.Trim();
            if (t == typeof(string) || t == typeof(object)) return s;
            if (t == typeof(bool)) return bool.Parse(s);
            if (t == typeof(double))
            {
                if (double.TryParse(s, NumberStyles.Float, inv, out var d)) return d;
                if (Enum.TryParse<NamedSize>(s, true, out var ns)) return Device.GetNamedSize(ns, property?.DeclaringType);
                throw new FormatException($"\"{s}\" is not a number.");
            }
            if (t.IsEnum) return Enum.Parse(t, s.Replace('|', ','), true);
            if (t.IsPrimitive) return System.Convert.ChangeType(s, t, inv);
            if (t == typeof(Color)) return ParseColor(s);
            if (t == typeof(Thickness))
            {
                var n = Numbers(s);
                return n.Length switch { 1 => new Thickness(n[0]), 2 => new Thickness(n[0], n[1]), 4 => new Thickness(n[0], n[1], n[2], n[3]), _ => throw new FormatException($"Thickness \"{s}\"") };
            }
            if (t == typeof(LayoutOptions))
                return typeof(LayoutOptions).GetField(s.Replace("LayoutOptions.", ""), BindingFlags.Public | BindingFlags.Static)?.GetValue(null)
                       ?? throw new FormatException($"LayoutOptions \"{s}\"");
            if (t == typeof(GridLength)) return GridLength.Parse(s);
            if (t == typeof(ColumnDefinitionCollection)) return ColumnDefinitionCollection.Parse(s);
            if (t == typeof(Rect)) { var n = Numbers(s); return new Rect(n[0], n[1], n[2], n[3]); }
            if (t == typeof(Point)) { var n = Numbers(s); return new Point(n[0], n[1]); }
            if (typeof(ImageSource).IsAssignableFrom(t)) return (ImageSource)s;
            if (t == typeof(Keyboard))
                return typeof(Keyboard).GetProperty(s.Replace("Keyboard.", ""), BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase)?.GetValue(null)
                       ?? throw new FormatException($"Keyboard \"{s}\"");
            // Types with no case above throw here; MAUI also uses a TypeConverter named on the
            // type or property.
            throw new FormatException($"Cannot convert \"{s}\" to {t.Name}.");
        }

        static double[] Numbers(string s) =>
            s.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(p => double.Parse(p, NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray();

        /// <summary>A colour by name (Colors.*) or by "#rrggbb".</summary>
        public static Color ParseColor(string s)
        {
            s = s.Trim();
            var named = typeof(Colors).GetField(s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (named != null) return (Color)named.GetValue(null);
            // Only colour names and six-digit #rrggbb are accepted here; MAUI's colour parsing
            // also takes #rgb, #argb and #aarrggbb, and functional forms such as rgb() and hsl().
            if (s.Length == 7 && s[0] == '#')
            {
                uint v = uint.Parse(s.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                return Color.FromRgba((byte)(v >> 16), (byte)(v >> 8), (byte)v, (byte)255);
            }
            throw new FormatException($"Colour \"{s}\"");
        }
    }
}

namespace Microsoft.Maui.Controls.Xaml
{
    [Flags]
    public enum XamlCompilationOptions { Compile = 2 }

    /// <summary>Asks for compiled XAML; here all XAML is loaded at run time, so it changes nothing.</summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { }
    }
}
