// Stand-in for Xamarin.Forms bindings: Binding, TemplateBinding, IValueConverter and the expression that keeps them live.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Xamarin.Forms
{
    public partial interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract partial class BindingBase
    {
        public BindingMode Mode { get; set; }
        internal abstract string BindingPath { get; }
        internal abstract IValueConverter BindingConverter { get; }
        internal abstract object BindingConverterParameter { get; }
    }

    public sealed partial class Binding : BindingBase
    {
        public string Path { get; set; } = ".";
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object Source { get; set; }

        public Binding() { }

        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null,
            object converterParameter = null, object source = null)
        {
            // A null or empty path is accepted here and later treated as ".", binding to the
            // source itself. Xamarin.Forms throws ArgumentNullException for a null path and
            // ArgumentException for an empty one.
            Path = path;
            Mode = mode;
            Converter = converter;
            ConverterParameter = converterParameter;
            Source = source;
        }

        internal override string BindingPath => Path;
        internal override IValueConverter BindingConverter => Converter;
        internal override object BindingConverterParameter => ConverterParameter;
    }

    public sealed partial class TemplateBinding : BindingBase
    {
        public string Path { get; set; } = ".";
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }

        public TemplateBinding() { }

        public TemplateBinding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null,
            object converterParameter = null)
        {
            Path = path;
            Mode = mode;
            Converter = converter;
            ConverterParameter = converterParameter;
        }

        internal override string BindingPath => Path;
        internal override IValueConverter BindingConverter => Converter;
        internal override object BindingConverterParameter => ConverterParameter;
    }

    internal interface IControlTemplated
    {
        ControlTemplate ControlTemplate { get; }
    }

    sealed class BindingExpression
    {
        internal readonly BindableObject Target;
        internal readonly BindableProperty Property;
        internal readonly BindingBase Binding;
        internal bool Updating;
        readonly List<(INotifyPropertyChanged, PropertyChangedEventHandler)> _subs = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();

        internal BindingExpression(BindableObject target, BindableProperty property, BindingBase binding)
        {
            Target = target;
            Property = property;
            Binding = binding;
        }

        internal BindingMode RealizedMode => Binding.Mode == BindingMode.Default ? Property.DefaultBindingMode : Binding.Mode;

        string[] Parts
        {
            get
            {
                var path = (Binding.BindingPath ?? ".").Trim();
                // Splits on dots only, so an indexer step such as Items[0] is looked up as a
                // property with that literal name, finds none, and the target gets its default
                // value. Xamarin.Forms binding paths accept indexers.
                return path == "." || path == "" ? new string[0] : path.Split('.');
            }
        }

        object Root()
        {
            if (Binding is TemplateBinding)
            {
                for (var e = (Target as Element)?.Parent; e != null; e = e.Parent)
                    if (e is IControlTemplated ct && ct.ControlTemplate != null)
                        return e;
                return null;
            }
            var src = ((Binding)Binding).Source;
            if (src != null) return src;
            return Property == BindableObject.BindingContextProperty ? Target.InheritedContext : Target.BindingContext;
        }

        // Resolves the object holding the last path part; subscribes to every step when asked.
        bool Resolve(bool subscribe, out object holder, out string last)
        {
            var parts = Parts;
            holder = Root();
            last = null;
            if (parts.Length == 0) return holder != null;
            for (int i = 0; i < parts.Length; i++)
            {
                if (holder == null) return false;
                var name = parts[i].Trim();
                if (subscribe && RealizedMode != BindingMode.OneTime && holder is INotifyPropertyChanged npc)
                {
                    PropertyChangedEventHandler h = (s, e) =>
                    {
                        if (!Updating && (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)) Apply();
                    };
                    npc.PropertyChanged += h;
                    _subs.Add((npc, h));
                }
                if (i == parts.Length - 1) { last = name; return true; }
                var p = FindProperty(holder.GetType(), name);
                if (p == null) return false;
                holder = p.GetValue(holder);
            }
            return false;
        }

        internal static PropertyInfo FindProperty(Type t, string name)
        {
            for (var x = t; x != null; x = x.BaseType)
            {
                var p = x.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null) return p;
            }
            return null;
        }

        internal void Apply()
        {
            Unsubscribe();
            var mode = RealizedMode;
            bool ok = Resolve(true, out var holder, out var last);
            if (mode == BindingMode.OneWayToSource) { UpdateSource(); return; }
            object value = null;
            if (ok && last != null)
            {
                var p = FindProperty(holder.GetType(), last);
                if (p == null || !p.CanRead) ok = false;
                else value = p.GetValue(holder);
            }
            else if (ok) value = holder;
            if (ok)
            {
                var conv = Binding.BindingConverter;
                if (conv != null)
                    value = conv.Convert(value, Property.ReturnType, Binding.BindingConverterParameter, CultureInfo.CurrentUICulture);
            }
            else
                value = Property.DefaultValue;
            if (!BindableProperty.TryConvert(ref value, Property.ReturnType)) return;
            Updating = true;
            try { Target.SetValueFromBinding(Property, value); }
            finally { Updating = false; }
        }

        internal void UpdateSource()
        {
            var mode = RealizedMode;
            if (mode != BindingMode.TwoWay && mode != BindingMode.OneWayToSource) return;
            if (!Resolve(false, out var holder, out var last) || last == null) return;
            var p = FindProperty(holder.GetType(), last);
            if (p == null || !p.CanWrite) return;
            object value = Target.GetValue(Property);
            var conv = Binding.BindingConverter;
            if (conv != null)
                value = conv.ConvertBack(value, p.PropertyType, Binding.BindingConverterParameter, CultureInfo.CurrentUICulture);
            if (!BindableProperty.TryConvert(ref value, p.PropertyType)) return;
            Updating = true;
            try { p.SetValue(holder, value); }
            finally { Updating = false; }
        }

        internal void Unsubscribe()
        {
            foreach (var (npc, h) in _subs) npc.PropertyChanged -= h;
            _subs.Clear();
        }
    }
}
