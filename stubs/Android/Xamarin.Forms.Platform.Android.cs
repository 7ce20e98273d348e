// Stand-in for the Xamarin.Forms.Platform.Android assembly: Forms.Init, the Forms activities, PlatformEffect, colour conversion,
// exported renderers (created for the elements of the page shown).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.OS;

namespace Xamarin.Forms
{
    public static partial class Forms
    {
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            // Only the context is stored; the real Init also sets up the platform services and
            // device information that Forms needs.
            Context = activity;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public partial class ExportRendererAttribute : Attribute
    {
        public ExportRendererAttribute(Type handler, Type target) { Handler = handler; Target = target; }
        internal Type Handler { get; }
        internal Type Target { get; }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public partial class FormsApplicationActivity : Activity
    {
        Xamarin.Forms.Application application;
        bool started;

        protected void LoadApplication(Xamarin.Forms.Application application)
        {
            // Only Current is set; the real activity also shows the application's main page.
            Xamarin.Forms.Application.Current = application;
            this.application = application;
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (started)
                application?.SendResume();
            else
                application?.SendStart();
            started = true;
        }

        protected override void OnPause()
        {
            base.OnPause();
            application?.SendSleep();
        }
    }

    public partial class FormsAppCompatActivity : FormsApplicationActivity
    {
    }

    public static partial class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self) =>
            new global::Android.Graphics.Color((int)(255 * self.R), (int)(255 * self.G), (int)(255 * self.B), (int)(255 * self.A));
    }

    public abstract partial class PlatformEffect : Effect
    {
        public global::Android.Views.ViewGroup Container { get; private set; }
        public global::Android.Views.View Control { get; private set; }

        protected virtual void OnElementPropertyChanged(PropertyChangedEventArgs args) { }
    }

    public partial interface IVisualElementRenderer
    {
        global::Android.Views.View View { get; }
        void SetElement(VisualElement element);
    }

    public partial class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        /// <summary>
        /// The old element is dropped and there is no OldElement, unlike Forms, which keeps both.
        /// </summary>
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { NewElement = newElement; }
        public TElement NewElement { get; }
    }

    public abstract partial class ViewRenderer<TView, TNativeView> : IVisualElementRenderer where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) { Context = context; }

        public Context Context { get; }
        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }
        // Stand-in: nothing is drawn, so the native control stands for the renderer's view.
        global::Android.Views.View IVisualElementRenderer.View => Control;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = (TView)element;
            OnElementChanged(new ElementChangedEventArgs<TView>(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }

        protected void SetNativeControl(TNativeView control) => Control = control;
    }

    public partial class Platform
    {
        static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> Renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        static Dictionary<Type, Type> exported;

        public static IVisualElementRenderer GetRenderer(VisualElement element) => Renderers.TryGetValue(element, out var renderer) ? renderer : null;

        // Stand-in: the page is shown; each of its elements with an exported renderer gets one, once. Tells whether one was made.
        public static bool Render(Element page)
        {
            exported = exported ?? AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .SelectMany(a => a.GetCustomAttributes<ExportRendererAttribute>()).ToDictionary(x => x.Handler, x => x.Target);
            var made = false;
            foreach (var element in Tree(page).OfType<VisualElement>())
                if (exported.TryGetValue(element.GetType(), out var type) && GetRenderer(element) == null)
                {
                    var renderer = (IVisualElementRenderer)Activator.CreateInstance(type, Forms.Context);
                    Renderers.Add(element, renderer);
                    renderer.SetElement(element);
                    made = true;
                }
            return made;
        }

        static IEnumerable<Element> Tree(Element root) => root == null ? Enumerable.Empty<Element>() : root.LogicalChildren.SelectMany(c => new[] { c }.Concat(Tree(c)));
    }
}
