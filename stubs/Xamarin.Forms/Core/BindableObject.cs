// Stand-in for Xamarin.Forms BindableObject/BindableProperty: property store with local, style and default values.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }

    public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
    public delegate bool ValidateValueDelegate(BindableObject bindable, object value);

    public sealed partial class BindableProperty
    {
        public string PropertyName { get; }
        public Type ReturnType { get; }
        public Type DeclaringType { get; }
        public object DefaultValue { get; }
        public BindingMode DefaultBindingMode { get; }
        internal BindingPropertyChangedDelegate PropertyChanged;
        internal ValidateValueDelegate ValidateValue;

        BindableProperty(string name, Type returnType, Type declaringType, object defaultValue, BindingMode mode,
            ValidateValueDelegate validateValue, BindingPropertyChangedDelegate propertyChanged)
        {
            PropertyName = name;
            ReturnType = returnType;
            DeclaringType = declaringType;
            DefaultValue = defaultValue == null && returnType.IsValueType ? Activator.CreateInstance(returnType) : defaultValue;
            DefaultBindingMode = mode == BindingMode.Default ? BindingMode.OneWay : mode;
            ValidateValue = validateValue;
            PropertyChanged = propertyChanged;
        }

        /// <summary>
        /// A default value of the wrong type is stored as given here, unlike Xamarin.Forms, which
        /// throws ArgumentException when the default value does not match the return type.
        /// </summary>
        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null)
            => new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged);

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null)
            => new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged);

        internal static bool TryConvert(ref object value, Type type)
        {
            if (value == null)
            {
                if (type.IsValueType && Nullable.GetUnderlyingType(type) == null)
                    value = Activator.CreateInstance(type);
                return true;
            }
            if (type.IsInstanceOfType(value))
                return true;
            var under = Nullable.GetUnderlyingType(type) ?? type;
            try
            {
                if (under == typeof(string)) { value = Convert.ToString(value, CultureInfo.InvariantCulture); return true; }
                var op = FindImplicit(under, value.GetType(), under) ?? FindImplicit(value.GetType(), value.GetType(), under);
                if (op != null) { value = op.Invoke(null, new[] { value }); return true; }
                if (under.IsEnum) { value = value is string s ? Enum.Parse(under, s.Trim(), true) : Enum.ToObject(under, value); return true; }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(under))
                {
                    value = Convert.ChangeType(value, under, CultureInfo.InvariantCulture);
                    return true;
                }
            }
            catch (Exception) { }
            return false;
        }

        static MethodInfo FindImplicit(Type declaring, Type from, Type to)
            => declaring.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m => m.Name == "op_Implicit"
                && m.GetParameters()[0].ParameterType.IsAssignableFrom(from) && to.IsAssignableFrom(m.ReturnType));
    }

    public abstract partial class BindableObject : INotifyPropertyChanged
    {
        public static readonly BindableProperty BindingContextProperty =
            BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject), null);

        readonly Dictionary<BindableProperty, object> _values = new Dictionary<BindableProperty, object>();
        readonly Dictionary<BindableProperty, object> _styleValues = new Dictionary<BindableProperty, object>();
        readonly Dictionary<BindableProperty, BindingExpression> _bindings = new Dictionary<BindableProperty, BindingExpression>();
        object _inheritedContext;

        public event PropertyChangedEventHandler PropertyChanged;

        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set => SetValue(BindingContextProperty, value);
        }

        internal object InheritedContext => _inheritedContext;

        public object GetValue(BindableProperty property)
        {
            if (_values.TryGetValue(property, out var v)) return v;
            if (property == BindingContextProperty) return _inheritedContext;
            if (_styleValues.TryGetValue(property, out v)) return v;
            return property.DefaultValue;
        }

        public void SetValue(BindableProperty property, object value)
        {
            if (_bindings.TryGetValue(property, out var be) && !be.Updating)
            {
                var mode = be.RealizedMode;
                if (mode == BindingMode.OneWay || mode == BindingMode.OneTime)
                    RemoveBinding(property);
            }
            SetValueCore(property, value);
        }

        internal void SetValueFromBinding(BindableProperty property, object value) => SetValueCore(property, value);

        void SetValueCore(BindableProperty property, object value)
        {
            if (!BindableProperty.TryConvert(ref value, property.ReturnType))
                throw new ArgumentException($"Value is an invalid value for {property.PropertyName}", nameof(value));
            if (property.ValidateValue != null && !property.ValidateValue(this, value))
                throw new ArgumentException($"Value is an invalid value for {property.PropertyName}", nameof(value));
            var old = GetValue(property);
            _values[property] = value;
            if (!Equals(old, value))
                RaiseChanged(property, old, value);
        }

        internal void SetStyleValue(BindableProperty property, object value)
        {
            if (!BindableProperty.TryConvert(ref value, property.ReturnType)) return;
            var old = GetValue(property);
            _styleValues[property] = value;
            if (!_values.ContainsKey(property) && !Equals(old, value)) RaiseChanged(property, old, value);
        }

        internal void ClearStyleValue(BindableProperty property)
        {
            var old = GetValue(property);
            if (!_styleValues.Remove(property)) return;
            var now = GetValue(property);
            if (!Equals(old, now)) RaiseChanged(property, old, now);
        }

        void RaiseChanged(BindableProperty property, object old, object value)
        {
            if (property == BindingContextProperty)
                ApplyBindings(false);
            OnPropertyChanged(property.PropertyName);
            property.PropertyChanged?.Invoke(this, old, value);
            if (property == BindingContextProperty)
                OnBindingContextChanged();
            if (_bindings.TryGetValue(property, out var be) && !be.Updating)
                be.UpdateSource();
        }

        public static void SetInheritedBindingContext(BindableObject bindable, object value)
        {
            var old = bindable.BindingContext;
            bindable._inheritedContext = value;
            if (bindable._bindings.TryGetValue(BindingContextProperty, out var be)) { be.Apply(); return; }
            if (bindable._values.ContainsKey(BindingContextProperty)) return;
            if (!Equals(old, value)) bindable.RaiseChanged(BindingContextProperty, old, value);
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            // Neither argument is checked here, so a null binding fails with
            // NullReferenceException once be.Apply reads its mode. Xamarin.Forms throws
            // ArgumentNullException for a null property or binding.
            RemoveBinding(targetProperty);
            var be = new BindingExpression(this, targetProperty, binding);
            _bindings[targetProperty] = be;
            be.Apply();
        }

        public void RemoveBinding(BindableProperty property)
        {
            if (_bindings.TryGetValue(property, out var be)) { be.Unsubscribe(); _bindings.Remove(property); }
        }

        internal void ApplyBindings(bool templateOnly)
        {
            foreach (var be in _bindings.Values.ToList())
                if (templateOnly ? be.Binding is TemplateBinding : be.Property != BindingContextProperty)
                    be.Apply();
        }

        protected virtual void OnBindingContextChanged() { }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public static partial class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path,
            BindingMode mode = BindingMode.Default, IValueConverter converter = null)
            => self.SetBinding(targetProperty, new Binding(path, mode, converter));
    }
}
