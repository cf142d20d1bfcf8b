// Stand-in for .NET MAUI: BindableObject, BindableProperty and bindings (Microsoft.Maui.Controls),
// written for this project: values per property, change callbacks, BindingContext inheritance and
// bindings whose path may hold dotted and indexed parts ("Glossary.btns.options[5].term").
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Microsoft.Maui.Controls
{
    /// <summary>
    /// Only two modes here, and TwoWay is the zero value; MAUI's BindingMode also has Default (its
    /// zero value), OneWayToSource and OneTime.
    /// </summary>
    public enum BindingMode { TwoWay, OneWay }

    public sealed class BindableProperty
    {
        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate object CoerceValueDelegate(BindableObject bindable, object value);

        public string PropertyName { get; private init; }
        public Type ReturnType { get; private init; }
        public object DefaultValue { get; private init; }
        public BindingMode DefaultBindingMode { get; private init; }
        internal BindingPropertyChangedDelegate Changed { get; private init; }
        internal CoerceValueDelegate Coerce { get; private init; }

        /// <summary>
        /// This Create has no validateValue, propertyChanging or defaultValueCreator parameters,
        /// which MAUI's Create accepts.
        /// </summary>
        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, BindingPropertyChangedDelegate propertyChanged = null,
            CoerceValueDelegate coerceValue = null)
            => Make(propertyName, returnType, defaultValue, defaultBindingMode, propertyChanged, coerceValue);

        /// <summary>
        /// This attached property always has no change or coerce callback and is always one-way,
        /// while MAUI's CreateAttached accepts a binding mode and the same callbacks as Create.
        /// </summary>
        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue)
            => Make(propertyName, returnType, defaultValue, BindingMode.OneWay, null, null);

        static BindableProperty Make(string name, Type type, object def, BindingMode mode,
            BindingPropertyChangedDelegate changed, CoerceValueDelegate coerce)
        {
            if (def == null && type.IsValueType && Nullable.GetUnderlyingType(type) == null) def = Activator.CreateInstance(type);
            return new BindableProperty
            {
                PropertyName = name, ReturnType = type, DefaultValue = def,
                DefaultBindingMode = mode, Changed = changed, Coerce = coerce,
            };
        }
    }

    /// <summary>An object with bindable properties, a BindingContext and PropertyChanged.</summary>
    public abstract class BindableObject : INotifyPropertyChanged
    {
        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject), null,
            propertyChanged: (b, o, n) => b.BindingContextChangedCore());

        readonly Dictionary<BindableProperty, object> values = new();
        readonly Dictionary<BindableProperty, BindingExpression> bindings = new();
        bool contextIsLocal;

        public event PropertyChangedEventHandler PropertyChanged;

        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set { contextIsLocal = true; SetValue(BindingContextProperty, value); }
        }

        public object GetValue(BindableProperty property)
        {
            return values.TryGetValue(property, out var v) ? v : property.DefaultValue;
        }

        public void SetValue(BindableProperty property, object value)
        {
            // A value set directly replaces a one-way binding, as in MAUI.
            if (bindings.TryGetValue(property, out var b) && b.Mode != BindingMode.TwoWay && property != BindingContextProperty)
                RemoveBinding(property);
            SetValueCore(property, value, true);
        }

        internal void SetValueCore(BindableProperty property, object value, bool fromTarget)
        {
            value = Coerce(property, value);
            if (property.Coerce != null) value = property.Coerce(this, value);
            var old = GetValue(property);
            bool had = values.ContainsKey(property);
            if (had && Equals(old, value)) return;
            if (!had && Equals(old, value) && property != BindingContextProperty) { values[property] = value; return; }
            values[property] = value;
            property.Changed?.Invoke(this, old, value);
            OnPropertyChanged(property.PropertyName);
            if (fromTarget && bindings.TryGetValue(property, out var b) && b.Mode == BindingMode.TwoWay) b.PushBack(value);
        }

        static object Coerce(BindableProperty property, object value)
        {
            if (value == null || property.ReturnType.IsInstanceOfType(value)) return value;
            return Xaml.ValueConverter.ConvertTo(value, property.ReturnType);
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            RemoveBinding(targetProperty);
            var expr = new BindingExpression(this, targetProperty, (Binding)binding);
            bindings[targetProperty] = expr;
            expr.Apply();
        }

        public void RemoveBinding(BindableProperty property)
        {
            if (bindings.Remove(property, out var b)) b.Detach();
        }

        /// <summary>Sets the context this object inherits from its parent (unless it has its own).</summary>
        internal void SetInheritedBindingContext(object context)
        {
            if (contextIsLocal) return;
            SetValueCore(BindingContextProperty, context, false);
        }

        void BindingContextChangedCore()
        {
            foreach (var b in bindings.Values.ToList()) b.Apply();
            OnBindingContextChanged();
        }

        protected virtual void OnBindingContextChanged() { }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path)
            => self.SetBinding(targetProperty, new Binding(path));
    }

    /// <summary>
    /// Only StringFormat lives here; MAUI's BindingBase also has Mode, FallbackValue and
    /// TargetNullValue.
    /// </summary>
    public abstract class BindingBase
    {
        public string StringFormat { get; set; }
    }

    public sealed class Binding : BindingBase
    {
        /// <summary>
        /// The second argument is the string format here, while the second parameter of MAUI's
        /// Binding constructor is the BindingMode, and stringFormat comes later.
        /// </summary>
        public Binding(string path, string stringFormat = null)
        {
            Path = path; StringFormat = stringFormat;
        }

        public string Path { get; set; }
    }

    /// <summary>One applied binding: reads the path from the source, follows PropertyChanged along it.</summary>
    sealed class BindingExpression
    {
        readonly BindableObject target;
        readonly BindableProperty property;
        readonly Binding binding;
        readonly List<INotifyPropertyChanged> watched = new();
        object lastOwner; PropertyInfo lastProperty;

        public BindingExpression(BindableObject target, BindableProperty property, Binding binding)
        {
            this.target = target; this.property = property; this.binding = binding;
            // The mode always comes from the property's default, because this Binding has no Mode
            // of its own to override it as a MAUI binding can.
            Mode = property.DefaultBindingMode;
        }

        public BindingMode Mode { get; }

        public void Detach()
        {
            foreach (var n in watched) n.PropertyChanged -= OnSourceChanged;
            watched.Clear();
        }

        void OnSourceChanged(object sender, PropertyChangedEventArgs e) => Apply();

        public void Apply()
        {
            Detach();
            bool ok = Resolve(target.BindingContext, out var value);
            if (!ok) value = property.DefaultValue;
            if (ok && binding.StringFormat != null && value != null) value = string.Format(CultureInfo.CurrentCulture, binding.StringFormat, value);
            try { target.SetValueCore(property, value, false); }
            catch (Exception) { target.SetValueCore(property, property.DefaultValue, false); }
        }

        bool Resolve(object source, out object value)
        {
            value = source; lastOwner = null; lastProperty = null;
            if (source == null) return false;
            foreach (var part in Split(binding.Path))
            {
                if (value == null) return false;
                if (value is INotifyPropertyChanged npc) { npc.PropertyChanged += OnSourceChanged; watched.Add(npc); }
                string name = part; string index = null;
                int br = part.IndexOf('[');
                if (br >= 0) { name = part.Substring(0, br); index = part.Substring(br + 1, part.Length - br - 2); }
                if (name.Length > 0)
                {
                    var pi = value.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                    if (pi != null) { lastOwner = value; lastProperty = pi; value = pi.GetValue(value); }
                    else
                    {
                        var fi = value.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
                        if (fi == null) return false;
                        lastOwner = null; value = fi.GetValue(value);
                    }
                }
                if (index != null)
                {
                    if (value == null) return false;
                    lastOwner = null;
                    if (value is IList list && int.TryParse(index, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
                    {
                        if (i < 0 || i >= list.Count) return false;
                        value = list[i];
                    }
                    else
                    {
                        var idx = value.GetType().GetProperties().FirstOrDefault(p => p.GetIndexParameters().Length == 1);
                        if (idx == null) return false;
                        var pt = idx.GetIndexParameters()[0].ParameterType;
                        value = idx.GetValue(value, new[] { Convert.ChangeType(index, pt, CultureInfo.InvariantCulture) });
                    }
                }
            }
            return true;
        }

        static IEnumerable<string> Split(string path)
        {
            path = path?.Trim();
            if (string.IsNullOrEmpty(path) || path == ".") yield break;
            foreach (var p in path.Split('.'))
                if (p.Length > 0) yield return p.Trim();
        }

        /// <summary>Two-way: writes the target's new value back to the last property of the path.</summary>
        public void PushBack(object value)
        {
            if (lastOwner == null || lastProperty == null || !lastProperty.CanWrite) return;
            try
            {
                var t = Nullable.GetUnderlyingType(lastProperty.PropertyType) ?? lastProperty.PropertyType;
                object v = value == null || t.IsInstanceOfType(value) ? value : Convert.ChangeType(value, t, CultureInfo.CurrentCulture);
                lastProperty.SetValue(lastOwner, v);
            }
            catch (Exception) { }
        }
    }
}
