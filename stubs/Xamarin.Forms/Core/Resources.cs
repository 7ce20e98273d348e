// Stand-in for Xamarin.Forms ResourceDictionary, Style, Setter, Effect/RoutingEffect and the effect export attributes.
using System;
using System.Collections;
using System.Collections.Generic;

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
        /// <summary>
        /// This goes through the indexer, so a second implicit style for the same type replaces the
        /// first, where the library's Add throws on the duplicate key.
        /// </summary>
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

        /// <summary>
        /// This is never set in the stub, so it is always null, while the library sets it when the
        /// effect is attached.
        /// </summary>
        public Element Element { get; }

        protected abstract void OnAttached();
        protected abstract void OnDetached();
    }

    public partial class RoutingEffect : Effect
    {
        /// <summary>
        /// The id is ignored here, while the library resolves the platform effect registered under
        /// it.
        /// </summary>
        protected RoutingEffect(string effectId) { }

        protected override void OnAttached() { }
        protected override void OnDetached() { }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public partial class ExportEffectAttribute : Attribute
    {
        public ExportEffectAttribute(Type effectType, string uniqueName) { }
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public partial class ResolutionGroupNameAttribute : Attribute
    {
        public ResolutionGroupNameAttribute(string name) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}
