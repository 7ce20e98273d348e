// Stand-in for Xamarin.Forms ResourceDictionary, Style, Setter, Effect/RoutingEffect and the effect export attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    public partial class ResourceDictionary : IEnumerable<KeyValuePair<string, object>>
    {
        readonly Dictionary<string, object> _inner = new Dictionary<string, object>();

        public object this[string index]
        {
            get
            {
                if (TryGetValue(index, out var v)) return v;
                throw new KeyNotFoundException($"The resource '{index}' is not present in the dictionary.");
            }
            set { _inner[index] = value; Changed(value); }
        }

        // Raised when an implicit style comes or goes, so that elements in scope pick it up.
        internal event Action StylesChanged;

        void Changed(object value)
        {
            if (value is Style) StylesChanged?.Invoke();
        }

        public bool TryGetValue(string key, out object value) => _inner.TryGetValue(key, out value);
        public void Add(string key, object value) { _inner.Add(key, value); Changed(value); }
        public void Add(Style style) => this[style.TargetType.FullName] = style;
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    [ContentProperty("Setters")]
    public sealed partial class Style
    {
        public Style(Type targetType) { TargetType = targetType; }

        public Type TargetType { get; }
        public IList<Setter> Setters { get; } = new List<Setter>();

        internal void Apply(BindableObject target)
        {
            foreach (var s in Setters)
                if (s.Property != null) target.SetStyleValue(s.Property, s.Value);
        }

        internal void Unapply(BindableObject target)
        {
            foreach (var s in Setters)
                if (s.Property != null) target.ClearStyleValue(s.Property);
        }
    }

    [ContentProperty("Value")]
    public sealed partial class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
    }

    public abstract partial class Effect
    {
        protected Effect() { }

        public Element Element { get; internal set; }
        public bool IsAttached { get; private set; }

        protected abstract void OnAttached();
        protected abstract void OnDetached();

        // Stand-in: public so the platform stand-in can drive it, as the renderers do in Xamarin.Forms.
        public virtual void SendAttached()
        {
            if (IsAttached) return;
            OnAttached();
            IsAttached = true;
        }

        public virtual void SendDetached()
        {
            if (!IsAttached) return;
            OnDetached();
            IsAttached = false;
        }

        public virtual void SendOnElementPropertyChanged(PropertyChangedEventArgs args) { }

        static readonly Dictionary<string, Type> Exported = new Dictionary<string, Type>();
        static int _scannedAssemblies;

        public static Effect Resolve(string name)
        {
            Type type;
            lock (Exported)
            {
                var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                if (!Exported.TryGetValue(name, out type) && assemblies.Length != _scannedAssemblies)
                {
                    _scannedAssemblies = assemblies.Length;
                    foreach (var asm in assemblies.Where(a => !a.IsDynamic))
                    {
                        var group = asm.GetCustomAttribute<ResolutionGroupNameAttribute>()?.ShortName;
                        foreach (var ex in asm.GetCustomAttributes<ExportEffectAttribute>())
                            Exported[group == null ? ex.Id : group + "." + ex.Id] = ex.Type;
                    }
                    Exported.TryGetValue(name, out type);
                }
            }
            return type != null ? (Effect)Activator.CreateInstance(type) : new NullEffect();
        }
    }

    internal sealed partial class NullEffect : Effect
    {
        protected override void OnAttached() { }
        protected override void OnDetached() { }
    }

    public partial class RoutingEffect : Effect
    {
        protected RoutingEffect(string effectId) { Inner = Resolve(effectId); }

        internal Effect Inner { get; }

        protected override void OnAttached() { }
        protected override void OnDetached() { }
        public override void SendAttached() { Inner?.SendAttached(); base.SendAttached(); }
        public override void SendDetached() { Inner?.SendDetached(); base.SendDetached(); }
        public override void SendOnElementPropertyChanged(PropertyChangedEventArgs args) => Inner?.SendOnElementPropertyChanged(args);
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public partial class ExportEffectAttribute : Attribute
    {
        public ExportEffectAttribute(Type effectType, string uniqueName) { Type = effectType; Id = uniqueName; }
        internal Type Type { get; }
        internal string Id { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public partial class ResolutionGroupNameAttribute : Attribute
    {
        public ResolutionGroupNameAttribute(string name) { ShortName = name; }
        internal string ShortName { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}
